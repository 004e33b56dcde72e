/*
 * Closes the WPF window bound to a given view model and validates the connection fields of the
 * device dialogs, returning false with a user-facing message at the first failing field. The
 * checks are layered: every connection type checks the name, Telnet and SSH add the address and
 * port checks, and SSH also requires a user name; message is empty exactly when the result is
 * true.
 */
using System.Linq;
using System.Net;
using System.Windows;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;

namespace Evlelia.Maintenance.Service
{
    /// <summary>Shared helpers of the module's dialogs: closing a dialog by its view model, checking connection settings.</summary>
    public class MaintenanceBusinessService : IMaintenanceBusinessService
    {
        public void CloseCurWindow(object dataContext)
        {
            // Matches by reference on DataContext, so only the window holding this exact
            // view-model instance is closed; the first match wins, and no match does nothing.
            Window win = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => ReferenceEquals(w.DataContext, dataContext));
            if (win != null)
            {
                win.Close();
            }
        }

        /// <summary>
        /// Checks name, address and port only; userName and password are accepted as given.
        /// </summary>
        public bool CheckTelnetParmsValid(string name, string address, string port, string userName, string password, out string message)
        {
            return CheckNetParms(name, address, port, out message);
        }

        public bool CheckSSHParmsValid(string name, string address, string port, string userName, string password, out string message)
        {
            if (!CheckNetParms(name, address, port, out message))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(userName))
            {
                message = "用户名不能为空";
                return false;
            }
            return true;
        }

        public bool CheckConsoleParmsValid(string name, out string message)
        {
            return CheckName(name, out message);
        }

        /// <summary>
        /// message doubles as the result: empty means valid, which lets CheckNetParms reuse it and
        /// return message.Length == 0 after its own checks.
        /// </summary>
        private static bool CheckName(string name, out string message)
        {
            message = string.IsNullOrWhiteSpace(name) ? "设备名称不能为空" : string.Empty;
            return message.Length == 0;
        }

        /// <summary>
        /// Stops at the first failing check, in the order name, address, port present, port
        /// numeric, port range. The address must parse as an IP literal after trimming, so host
        /// names fail. The port is trimmed and must lie in 1..65535: " 22 " passes, while "0" or
        /// "70000" fails.
        /// </summary>
        private static bool CheckNetParms(string name, string address, string port, out string message)
        {
            int portNum;
            IPAddress ip;
            if (!CheckName(name, out message))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(address) || !IPAddress.TryParse(address.Trim(), out ip))
            {
                message = "设备地址不合法";
            }
            else if (string.IsNullOrWhiteSpace(port))
            {
                message = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.VALIDATE_PORTNULL_ERROR);
            }
            else if (!int.TryParse(port.Trim(), out portNum))
            {
                message = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.VALIDATE_PORTNOTNUM_ERROR);
            }
            else if (portNum < 1 || portNum > 65535)
            {
                message = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.VALATE_PORTEXCEEDAREA_ERROR);
            }
            return message.Length == 0;
        }
    }
}
