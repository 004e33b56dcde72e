/*
 * Outcome of the login call: a success flag, plus either the customer type or the error message.
 */
namespace Evlelia.CommonTools.PartsApplyQuery.model
{
    /// <summary>
    /// 登录接口返回值：{"status":"true","type":..} 或 {"status":"false","message":..}
    /// </summary>
    public class LoginResult
    {
        public bool IsSuccess { get; set; }

        public string CustomerType { get; set; }

        public string ErrorMessage { get; set; }
    }
}
