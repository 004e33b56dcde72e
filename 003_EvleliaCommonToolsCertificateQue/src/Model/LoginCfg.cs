/*
 * Login state of the certificate query: name, password, whether logged in and whether the name is
 * kept (saved to CertificateQueryCfg.xml by MainViewModel.SaveCfgXml).
 */
namespace Evlelia.CommonTools.CertificateQuery.Model
{
    public class LoginCfg
    {
        public bool IsLogin { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IsSaveUserName { get; set; }
    }
}
