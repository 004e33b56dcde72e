/*
 * The FTP server on this PC that devices fetch from and put to (015/016 device jobs): one
 * FtpServerEngine per local address toward a device, on a port the system picks, serving the
 * folder the job gives. The device logs in with UserName/Password (NewDeviceCommunication hands
 * them to the device's ftp client); the password is new each time the program starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using log4net;

namespace Evlelia.Common.Modules.FtpServerCommon
{
    public class FtpServerCommon
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(FtpServerCommon));

        public static FtpServerCommon instance { get; } = new FtpServerCommon();

        private readonly Dictionary<string, FtpServerEngine> _servers = new Dictionary<string, FtpServerEngine>();

        /// <summary>Account the device logs in with.</summary>
        public string UserName { get; } = "evlelia";
        public string Password { get; }

        private FtpServerCommon()
        {
            byte[] bytes = new byte[8];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            Password = BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>
        /// Starts the server on that local address with rootDir as "/"; when one runs there already it
        /// keeps running and serves rootDir from the next login on. False when it can't listen.
        /// </summary>
        public bool StartServer(string localIp, string rootDir)
        {
            lock (_servers)
            {
                FtpServerEngine server;
                if (localIp != null && _servers.TryGetValue(localIp, out server))
                {
                    server.RootDir = rootDir;
                    return true;
                }
                server = new FtpServerEngine(localIp, 0, rootDir, UserName, Password);
                if (!server.Start())
                {
                    return false;
                }
                _servers[localIp] = server;
                Lgr.Info("FTP server listening on " + localIp + ":" + server.ListenPort);
                return true;
            }
        }

        /// <summary>The port the server on that local address listens on; 0 when none runs there.</summary>
        public int GetListenPort(string localIp)
        {
            lock (_servers)
            {
                FtpServerEngine server;
                return localIp != null && _servers.TryGetValue(localIp, out server) ? server.ListenPort : 0;
            }
        }

        /// <summary>The device's last transfer: 1 running, 0 done or none, -1 failed.</summary>
        public int GetClientTransferState(string deviceIp)
        {
            int[] states;
            lock (_servers)
            {
                states = _servers.Values.Select(s => s.GetClientTransferState(deviceIp)).ToArray();
            }
            return states.Contains(1) ? 1 : states.Contains(-1) ? -1 : 0;
        }

        /// <summary>Cuts the device's data connections; a running transfer fails.</summary>
        public void CloseDataConection(string deviceIp)
        {
            lock (_servers)
            {
                foreach (FtpServerEngine server in _servers.Values)
                {
                    server.CloseDataConnection(deviceIp);
                }
            }
        }

        /// <summary>Stops the server on that local address.</summary>
        public void StopServer(string localIp)
        {
            lock (_servers)
            {
                FtpServerEngine server;
                if (localIp != null && _servers.TryGetValue(localIp, out server))
                {
                    server.Stop();
                    _servers.Remove(localIp);
                }
            }
        }
    }
}
