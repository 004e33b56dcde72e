/*
 * Login data the login window hands to MainWindow; MainWindow saves only the flag and, when set,
 * the name.
 */
namespace Evlelia.CommonTools.PartsApplyQuery.model
{
    /// <summary>
    /// 登录信息：登录成功后由登录窗口交给主窗口，记住的用户名下次填入登录窗口
    /// </summary>
    public class LoginCfg
    {
        public bool IsLogin { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IsSaveUserName { get; set; }
    }
}
