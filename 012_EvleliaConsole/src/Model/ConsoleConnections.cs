/*
 * What a new session is opened with: the connect dialogs fill one of the three connection
 * settings, wrap it in a ConsoleConnectionConfig with its protocol, and hand that to the main
 * page, which opens the session.
 */
using System.IO.Ports;

namespace Evlelia.Console.Model
{
    /// <summary>Telnet 连接参数</summary>
    public class TelnetConnection
    {
        public string Name { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool IsSupportThreeeLevelPrivilege { get; set; }
        public string ThreeeLevelPrivilegePassword { get; set; }
    }

    /// <summary>SSH 连接参数</summary>
    public class SSHConnection
    {
        public string Name { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool IsSupportThreeeLevelPrivilege { get; set; }
        public string ThreeeLevelPrivilegePassword { get; set; }
    }

    /// <summary>串口(Console)连接参数</summary>
    public class ConsoleConnection
    {
        public string Name { get; set; }
        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
    }

    /// <summary>One connect request: the protocol and the settings of that protocol.</summary>
    public class ConsoleConnectionConfig
    {
        public ProtocolType ProtocolType { get; set; }
        public TelnetConnection TelnetConnection { get; set; }
        public SSHConnection SSHConnection { get; set; }
        public ConsoleConnection ConsoleConnection { get; set; }
    }
}
