/*
 * Network lookups of the scanner: this machine's IPv4 address (to prefill the range), the host
 * name of an address (reverse DNS) and its network card address (ARP: SendARP on Windows, the
 * kernel's ARP table elsewhere). A failed lookup gives "".
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Evlelia.CommonTools.FastPingScanTool.Util
{
    public static class FastPingHelper
    {
        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        private static extern int SendARP(uint destIp, uint srcIp, byte[] macAddr, ref uint physicalAddrLen);

        /// <summary>
        /// First IPv4 address of a working, non-loopback network interface; "" when there is none.
        /// </summary>
        public static string GetLocalIP()
        {
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    {
                        continue;
                    }
                    foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
                    {
                        if (address.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address.Address))
                        {
                            return address.Address.ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        public static string GetRemoteHostName(string ipAddress)
        {
            try
            {
                return Dns.GetHostEntry(IPAddress.Parse(ipAddress)).HostName;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// MAC address as 00-11-22-33-44-55.
        /// </summary>
        public static string GetMac(string ipAddress)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    byte[] mac = new byte[6];
                    uint length = (uint)mac.Length;
                    uint dest = BitConverter.ToUInt32(IPAddress.Parse(ipAddress).GetAddressBytes(), 0);
                    if (SendARP(dest, 0, mac, ref length) != 0)
                    {
                        return "";
                    }
                    return string.Join("-", mac.Take((int)length).Select(b => b.ToString("X2")));
                }
                // /proc/net/arp columns: IP address, HW type, Flags, HW address, Mask, Device.
                foreach (string line in File.ReadAllLines("/proc/net/arp").Skip(1))
                {
                    string[] cols = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (cols.Length > 3 && cols[0] == ipAddress && cols[3] != "00:00:00:00:00:00")
                    {
                        return cols[3].ToUpperInvariant().Replace(':', '-');
                    }
                }
            }
            catch (Exception)
            {
            }
            return "";
        }
    }
}
