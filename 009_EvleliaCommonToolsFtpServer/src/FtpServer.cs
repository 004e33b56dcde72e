/*
 * The FTP server that MainWindow starts and stops: one account on one address and port, serving
 * the chosen root folder and writing each command and reply as a line of the handle file that the
 * window tails. The protocol is the suite's one FTP engine, Evlelia.Common's FtpServerEngine; this
 * class hands the window's calls on to it.
 */
using Evlelia.Common.Modules.FtpServerCommon;

namespace Evlelia.CommonTools.FtpServer
{
    public class FtpServer
    {
        private readonly FtpServerEngine _engine;

        public FtpServer(string ip, int port, string rootDir, string userName, string password, string handleFile)
        {
            _engine = new FtpServerEngine(ip, port, rootDir, userName, password, handleFile);
        }

        /// <summary>Starts listening; false when the address or port can't be bound.</summary>
        public bool StartServer()
        {
            return _engine.Start();
        }

        public void StopServer()
        {
            _engine.Stop();
        }

        /// <summary>1 while a client is transferring a file, else 0.</summary>
        public int GetTransState()
        {
            return _engine.GetTransState();
        }
    }
}
