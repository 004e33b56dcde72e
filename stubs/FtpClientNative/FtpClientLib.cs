/*
 * Stand-in for the native lib\FtpClient.dll that 008's FtpClient.cs imported (cdecl FtpConnect,
 * FtpLogin, FtpList, FtpGet, FtpPut, FtpQuit, FtpStop, FtpPwd, FtpDel, FtpMkdir, FtpRmdir,
 * GetFtpTransSize, FtpCkeckLink), which can't be had. The same functions, doing real FTP over
 * FluentFTP: FtpConnect checks that "host[:port]" answers and remembers it, FtpLogin logs in there
 * and returns a session number (1, 2, ...) that the other calls take as count. Results follow the
 * callers: 0 is failure, 1 success; FtpList writes the server's raw LIST lines to outputfile;
 * mode 'A' moves text in ASCII type, anything else binary; GetFtpTransSize gives the bytes moved so
 * far by the session's current transfer; FtpStop aborts that transfer.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FluentFTP;

namespace FtpClientNative
{
    public static class FtpClientLib
    {
        private sealed class Session
        {
            public FluentFTP.FtpClient Client;
            public long TransSize;
            public volatile bool Busy;
            public volatile bool Stop;
        }

        private static readonly ConcurrentDictionary<int, Session> Sessions = new ConcurrentDictionary<int, Session>();
        private static int _lastSession;
        private static string _host;
        private static int _port = 21;

        public static int FtpConnect(string host)
        {
            try
            {
                string name = host.Trim();
                int port = 21;
                int colon = name.LastIndexOf(':');
                if (colon > 0)
                {
                    port = int.Parse(name.Substring(colon + 1));
                    name = name.Substring(0, colon);
                }
                using (var probe = new TcpClient())
                {
                    if (!probe.ConnectAsync(name, port).Wait(10000))
                    {
                        return 0;
                    }
                }
                _host = name;
                _port = port;
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static int FtpLogin(string user, string pass)
        {
            if (_host == null)
            {
                return 0;
            }
            FluentFTP.FtpClient client = null;
            try
            {
                client = new FluentFTP.FtpClient(_host, user, pass, _port);
                client.Connect();
            }
            catch (Exception)
            {
                if (client != null)
                {
                    client.Dispose();
                }
                return 0;
            }
            int count = Interlocked.Increment(ref _lastSession);
            Sessions[count] = new Session { Client = client };
            return count;
        }

        public static int FtpList(int count, string outputfile, string path)
        {
            return Run(count, s =>
            {
                var lines = new StringBuilder();
                foreach (FtpListItem item in s.Client.GetListing(path, FtpListOption.ForceList))
                {
                    lines.AppendLine(item.Input);
                }
                // FluentFTP takes a refused LIST (550) for an empty folder; the native call fails.
                if (!s.Client.LastReply.Success)
                {
                    return false;
                }
                File.WriteAllText(outputfile, lines.ToString(), Encoding.Default);
                return true;
            });
        }

        public static int FtpGet(int count, string outputfile, string path, char mode)
        {
            return Run(count, s =>
            {
                s.Client.Config.DownloadDataType = mode == 'A' ? FtpDataType.ASCII : FtpDataType.Binary;
                return s.Client.DownloadFile(outputfile, path, FtpLocalExists.Overwrite, FtpVerify.None, p => Progress(s, p)) == FtpStatus.Success;
            });
        }

        public static int FtpPut(int count, string inputfile, string path, char mode)
        {
            return Run(count, s =>
            {
                s.Client.Config.UploadDataType = mode == 'A' ? FtpDataType.ASCII : FtpDataType.Binary;
                return s.Client.UploadFile(inputfile, path, FtpRemoteExists.NoCheck, false, FtpVerify.None, p => Progress(s, p)) == FtpStatus.Success;
            });
        }

        public static int FtpQuit(int count)
        {
            Session s;
            if (!Sessions.TryRemove(count, out s))
            {
                return 0;
            }
            try
            {
                s.Client.Disconnect();
            }
            catch (Exception)
            {
            }
            s.Client.Dispose();
            return 1;
        }

        public static int FtpStop(int count)
        {
            Session s;
            if (!Sessions.TryGetValue(count, out s))
            {
                return 0;
            }
            s.Stop = true;
            return 1;
        }

        public static string FtpPwd(int count)
        {
            Session s;
            if (!Sessions.TryGetValue(count, out s))
            {
                return null;
            }
            try
            {
                return s.Client.GetWorkingDirectory();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static int FtpDel(int count, string path)
        {
            return Run(count, s => { s.Client.DeleteFile(path); return true; });
        }

        public static int FtpMkdir(int count, string path)
        {
            return Run(count, s => s.Client.CreateDirectory(path, false));
        }

        public static int FtpRmdir(int count, string path)
        {
            return Run(count, s => { s.Client.DeleteDirectory(path); return true; });
        }

        public static long GetFtpTransSize(int count)
        {
            Session s;
            return Sessions.TryGetValue(count, out s) ? Interlocked.Read(ref s.TransSize) : 0;
        }

        public static int FtpCkeckLink(int count)
        {
            Session s;
            if (!Sessions.TryGetValue(count, out s))
            {
                return 0;
            }
            // A running transfer holds the connection; it proves the link itself.
            if (s.Busy)
            {
                return 1;
            }
            try
            {
                return s.Client.IsStillConnected() ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>Runs one operation of a session: 1 when it succeeds, 0 on failure or an unknown session.</summary>
        private static int Run(int count, Func<Session, bool> operation)
        {
            Session s;
            if (!Sessions.TryGetValue(count, out s))
            {
                return 0;
            }
            try
            {
                s.Stop = false;
                s.Busy = true;
                Interlocked.Exchange(ref s.TransSize, 0);
                return operation(s) ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                s.Busy = false;
            }
        }

        private static void Progress(Session s, FtpProgress p)
        {
            if (s.Stop)
            {
                throw new OperationCanceledException("FtpStop");
            }
            Interlocked.Exchange(ref s.TransSize, p.TransferredBytes);
        }
    }
}
