// Copy of 015's Evlelia.Maintenance.ViewModel.ConnectionViewModel.SshConnectionViewModel (016 cannot reference 015); the connection argument is optional here because 016 creates new ones without it.
using GalaSoft.MvvmLight;
using Evlelia.Common;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Utils.Secret;
using log4net;

namespace Evlelia.PilotDeployment.ViewModel.ConnectionViewModel
{
    public class SshConnectionViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof (SshConnectionViewModel));

        /// <summary>
        /// True when built without a connection. IsInputChanged then compares against the defaults
        /// instead of _originalSsh.
        /// </summary>
        private readonly bool _isNew;

        /// <summary>
        /// Null for a new connection, and read only when _isNew is false.
        /// </summary>
        private readonly ConnectionSsh _originalSsh;

        private long _port;

        private string _userName;

        private string _password;

        private string _adminPassword;

        private SshConnectionViewModel()
        {
        
        }

        /// <summary>
        /// A new connection defaults to port 22, with "admin" as user name, password and admin
        /// password. An existing one copies its four values from con.
        /// </summary>
        public SshConnectionViewModel(ConnectionSsh con = null) : this()
        {
            if (con == null)
            {
                _isNew = true;
                Port = 22;
                UserName = "admin";
                Password = "admin";
                AdminPassword = "admin";
                return;
            }
            _isNew = false;
            _originalSsh = con;
            Port = con.Port;
            UserName = con.UserName;
            Password = con.Password;
            AdminPassword = con.AdminPassword;
        }

        /// <summary>
        /// Example: a new view model with Port changed to 2222 reports true. An existing one
        /// reports true as soon as any of the four fields differs from _originalSsh.
        /// </summary>
        public bool IsInputChanged
        {
            get
            {
                if (_isNew)
                {
                    return (Port != 22 || UserName != "admin" || Password != "admin" || AdminPassword != "admin");
                }
                return (Port != _originalSsh.Port || UserName != _originalSsh.UserName ||
                        Password != _originalSsh.Password || AdminPassword != _originalSsh.AdminPassword);
            }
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

        /// <summary>
        /// Passwords are encrypted through SecretHelper.EncryptPasswordStr with false only here.
        /// The properties and IsInputChanged work on the values as held, and user name and port
        /// pass through unchanged.
        /// </summary>
        public DeviceSSHCfg ResultSsh
        {
            get
            {
                return new DeviceSSHCfg
                           {
                               UserName = UserName,
                               Password = SecretHelper.EncryptPasswordStr(Password, false),
                               AdminPassword = SecretHelper.EncryptPasswordStr(AdminPassword, false),
                               Port = Port
                           };
            }
        }
    }
}
