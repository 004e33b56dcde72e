// Copy of 015's Evlelia.Maintenance.ViewModel.ConnectionViewModel.TelnetConnectionViewModel (016 cannot reference 015); the connection argument is optional here because 016 creates new ones without it.
using GalaSoft.MvvmLight;
using Evlelia.Common;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Utils.Secret;
using log4net;

namespace Evlelia.PilotDeployment.ViewModel.ConnectionViewModel
{
    public class TelnetConnectionViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(TelnetConnectionViewModel));

        /// <summary>
        /// True when built without a connection. IsInputChanged then compares against the defaults
        /// instead of _originalTelnet.
        /// </summary>
        private readonly bool _isNew;

        /// <summary>
        /// Null for a new connection, and read only when _isNew is false.
        /// </summary>
        private readonly ConnectionTelnet _originalTelnet;
        private long _port;
        private string _userName;
        private string _password;
        private string _adminPassword;
        private bool _isAutoLogin;
        private string _userNamePrompt;
        private string _passwordPrompt;
        private string _commandPrompt;

        /// <summary>
        /// Sets the three prompts for every instance, new or existing. The prompts are never taken
        /// from the connection passed in.
        /// </summary>
        private TelnetConnectionViewModel()
        {
            UserNamePrompt = "UserName";
            PasswordPrompt = "Password";
            CommandPrompt = "ZALMETIX";
        }

        /// <summary>
        /// A new connection defaults to port 23, "admin" credentials and auto-login off. An
        /// existing one copies port, user name and both passwords, while IsAutoLogin keeps its
        /// default of false.
        /// </summary>
        public TelnetConnectionViewModel(ConnectionTelnet con = null)
            : this()
        {
            if (con == null)
            {
                _isNew = true;
                Port = 23;
                UserName = "admin";
                Password = "admin";
                AdminPassword = "admin";
                IsAutoLogin = false;
                return;
            }
            _isNew = false;
            _originalTelnet = con;
            Port = con.Port;
            UserName = con.UserName;
            Password = con.Password;
            AdminPassword = con.AdminPassword;
        }

        /// <summary>
        /// Only port, user name and both passwords count, so changing the prompts or IsAutoLogin
        /// reports no change. Example: a new view model with Port 2323 reports true.
        /// </summary>
        public bool IsInputChanged
        {
            get
            {
                if (_isNew)
                {
                    return (Port != 23 || UserName != "admin" || Password != "admin" || AdminPassword != "admin");
                }
                return (Port != _originalTelnet.Port || UserName != _originalTelnet.UserName ||
                        Password != _originalTelnet.Password || AdminPassword != _originalTelnet.AdminPassword);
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
        /// Bound to the view, but not part of ResultTelnet or IsInputChanged.
        /// </summary>
        public bool IsAutoLogin
        {
            get { return _isAutoLogin; }
            set { Set(() => IsAutoLogin, ref _isAutoLogin, value); }
        }

        public string UserNamePrompt
        {
            get { return _userNamePrompt; }
            set { Set(() => UserNamePrompt, ref _userNamePrompt, value); }
        }

        public string PasswordPrompt
        {
            get { return _passwordPrompt; }
            set { Set(() => PasswordPrompt, ref _passwordPrompt, value); }
        }

        public string CommandPrompt
        {
            get { return _commandPrompt; }
            set { Set(() => CommandPrompt, ref _commandPrompt, value); }
        }

        /// <summary>
        /// Carries user name, port and both passwords, the passwords encrypted through
        /// SecretHelper.EncryptPasswordStr with false. The prompts and IsAutoLogin are not
        /// included.
        /// </summary>
        public DeviceTelnetCfg ResultTelnet
        {
            get
            {
                return new DeviceTelnetCfg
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
