/*
 * The console's state enums: the protocol of a session, the progress of a session's automatic
 * login, and the state of the script run (ConsoleConsts.CurScriptRunInfo).
 */
namespace Evlelia.Console.Model
{
    /// <summary>会话协议</summary>
    public enum ProtocolType
    {
        Telnet,
        SSH,
        Console
    }

    /// <summary>会话登录状态: answered the user name prompt, the password prompt, reached the
    /// device prompt, or the device refused the login / the connection failed.</summary>
    public enum ConsoleLoginStatus
    {
        None,
        UserNameSent,
        PasswordSent,
        LoginSuccess,
        LoginFailed
    }

    /// <summary>脚本运行状态</summary>
    public enum ScriptRunStatus
    {
        Ready,
        Running,
        Succeed,
        Failed
    }
}
