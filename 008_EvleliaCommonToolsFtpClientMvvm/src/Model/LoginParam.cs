/*
 * Saved login of one FTP host (user name, password, port as typed), kept per host in
 * MainViewModel's dictionary. Instance is the one shared object whose IsOverLength flag the
 * password check reads and clears.
 */
namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    public class LoginParam
    {
        private static readonly LoginParam _instance = new LoginParam();

        public static LoginParam Instance
        {
            get { return _instance; }
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Port { get; set; }

        public bool IsOverLength { get; set; }
    }
}
