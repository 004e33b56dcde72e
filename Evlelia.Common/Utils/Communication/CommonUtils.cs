/*
 * Network helper of the device jobs: the local address on the route to a device, which is the
 * address the PC's FTP server listens on and the device's ftp client connects to.
 */
using System.Net;
using System.Net.Sockets;

namespace Evlelia.Common.Utils.Communication
{
    public class CommonUtils
    {
        /// <summary>The local IPv4 address the system would send from to reach deviceIp.</summary>
        public string GetlocalIp(int port, string deviceIp)
        {
            IPAddress target = IPAddress.Parse(deviceIp.Trim());
            using (var socket = new Socket(target.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
            {
                // Connecting a UDP socket sends nothing; it only picks the route and local address.
                socket.Connect(new IPEndPoint(target, port > 0 && port < 65536 ? port : 9));
                return ((IPEndPoint)socket.LocalEndPoint).Address.ToString();
            }
        }
    }
}
