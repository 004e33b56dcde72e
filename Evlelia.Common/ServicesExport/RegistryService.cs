/*
 * IRegistryService over the current user's registry (HKEY_CURRENT_USER), the hive that
 * Constants.ComputerActivationCode reads too. Under Mono the registry is Mono's file emulation.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using Evlelia.Common.ServicesExport.Interface;
using Microsoft.Win32;

namespace Evlelia.Common.ServicesExport
{
    [Export(typeof(IRegistryService))]
    public class RegistryService : IRegistryService
    {
        public string GetKeyValue(string path, string key)
        {
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(path))
            {
                object value = regKey == null ? null : regKey.GetValue(key);
                return value == null ? null : value.ToString();
            }
        }

        public void SetKeyValue(string path, string key, string value)
        {
            using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(path))
            {
                regKey.SetValue(key, value ?? string.Empty);
            }
        }

        /// <summary>
        /// MD5 over the machine name and the lowest hardware (MAC) address of the network
        /// adapters, as 32 upper-case hex digits: stable on one computer, different between computers.
        /// </summary>
        public string GetEvleliaRegisterCode()
        {
            string mac = string.Empty;
            try
            {
                mac = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .Where(a => !string.IsNullOrEmpty(a) && a.Trim('0').Length > 0)
                    .OrderBy(a => a, StringComparer.Ordinal)
                    .FirstOrDefault() ?? string.Empty;
            }
            catch (Exception)
            {
            }
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + mac));
                return string.Concat(hash.Select(b => b.ToString("X2")));
            }
        }
    }
}
