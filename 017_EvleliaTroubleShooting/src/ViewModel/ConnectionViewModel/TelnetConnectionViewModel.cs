/*
 * Telnet login settings of a device (user, password, three-level password) as the troubleshooting
 * dialogs and the temporary-device login use them. Part 015 holds the same view model in its own
 * namespace; 017 cannot reference 015's assembly, so it keeps its copy with the members 017 uses.
 */
using Evlelia.Common.Utils.Secret;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.ViewModel.ConnectionViewModel
{
    public class TelnetConnectionViewModel : ViewModelBase
    {
        private long _port;
        private string _userName;
        private string _password;
        private string _adminPassword;

        public TelnetConnectionViewModel(ConnectionTelnet con)
        {
            if (con == null)
            {
                Port = 23;
                UserName = "admin";
                Password = "admin";
                AdminPassword = "admin";
                return;
            }
            Port = con.Port;
            UserName = con.UserName;
            Password = con.Password;
            AdminPassword = con.AdminPassword;
        }

        public long Port
        {
            get { return _port; }
            set { Set(() => Port, ref _port, value); }
        }

        public string UserName
        {
            get { return _userName; }
            set { Set(() => UserName, ref _userName, value); }
        }

        public string Password
        {
            get { return _password; }
            set { Set(() => Password, ref _password, value); }
        }

        public string AdminPassword
        {
            get { return _adminPassword; }
            set { Set(() => AdminPassword, ref _adminPassword, value); }
        }
    }
}
