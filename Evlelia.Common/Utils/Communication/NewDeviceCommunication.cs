/*
 * One CLI session with a network device (or a Linux host) for the device jobs of 015/016/017:
 * login over Telnet, SSH or a serial line, through proxy hops when configured; commands with
 * prompt detection ("<Name>", "[Name]", shell prompts, "ftp>"), "---- More ----" paging and
 * [Y/N]/password questions; privilege level 3 ("super"); and the device's own ftp client
 * moving files to and from the FTP server on this PC (FtpServerCommon), driven through the CLI.
 * Errors are EvleliaDeviceConnException with the codes callers test (110010009 timeout).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.DeviceCommuniactionModule;
using log4net;

namespace Evlelia.Common.Utils.Communication
{
    public class NewDeviceCommunication
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(NewDeviceCommunication));

        /// <summary>
        /// Results. The callers name the same outcome in several ways, so each outcome has all of
        /// its names: 0 success, -1 failure, 1 running (an FTP transfer still going, as
        /// FtpServerCommon.GetClientTransferState reports it), 2 the device asks whether to
        /// overwrite, -3 not logged in, -5 privilege level 3 refused, 3 no transfer to report.
        /// </summary>
        public enum DeviceCommunicationEnum
        {
            Success = 0, 成功 = 0, SUCCESS = 0, New_Success = 0, SuccessEnum = 0, LOGIN_SUCCESS = 0, LoginOk = 0,
            Fail = -1, 失败 = -1, Failed = -1, Error = -1, FTP_Fail = -1, FTP_Trans_Fail = -1, MycommandEror = -1, TestTimeOut = -1,
            Doing = 1, 执行中 = 1, FTPTransfer_Start = 1, EndTransMissCommand = 1,
            FTP_Cover = 2, Is = 2,
            Unknown = 3,
            Login_Not_Start = -3,
            Enable3Failed = -5, PrivilegeFailed = -5, New_Level3PrivilegeFail = -5, Level3PasswordError = -5, Existed = -5, CommonDeviceCommandError = -5
        }

        private const int DefaultTimeoutMs = 30000;
        private const int LoginStepTimeoutMs = 20000;
        /// <summary>How long FTP_Get/FTP_Put wait before reporting a transfer as still running.</summary>
        private const int FtpWaitMs = 5000;

        private static readonly Regex PromptAtEnd = new Regex(
            @"(^|[\r\n])[ \t]*(<[^<>\r\n]{1,80}>|\[[^\[\]\r\n]{1,80}\]|[^\r\n]*\S[#$]|ftp>)[ \t]*$");
        private static readonly Regex DevicePromptAtEnd = new Regex(
            @"(^|[\r\n])[ \t]*(<[^<>\r\n]{1,80}>|\[[^\[\]\r\n]{1,80}\]|[^\r\n]*\S[#$])[ \t]*$");
        private static readonly Regex FtpPromptAtEnd = new Regex(@"(^|[\r\n])ftp>[ \t]*$");
        private static readonly Regex QuestionAtEnd = new Regex(
            @"(\[Y/N\]:?|\(Y/N\):?|\(yes/no[^)\r\n]*\)\??|[Pp]assword:|[Uu]sername:|[Ll]ogin:|\]:)[ \t]*$");
        private static readonly Regex YesNoAtEnd = new Regex(@"\(yes/no[^)\r\n]*\)\??[ \t]*$");
        private static readonly Regex ConfirmAtEnd = new Regex(@"(\[Y/N\]|\(Y/N\)):?[ \t]*$", RegexOptions.IgnoreCase);
        private static readonly Regex UserAtEnd = new Regex(@"([Uu]ser ?name|[Ll]ogin|[Uu]ser)[^\r\n:]*:[ \t]*$");
        private static readonly Regex FtpUserAtEnd = new Regex(@"(User|Name)[^\r\n]*\):[ \t]*$");
        private static readonly Regex PasswordAtEnd = new Regex(@"[Pp]assword:[ \t]*$");
        private static readonly Regex MoreAtEnd = new Regex(@"[ \t]*-+ ?More ?-+[ \t]*$");
        private static readonly Regex MoreAnywhere = new Regex(@"[ \t]*-+ ?More ?-+[ \t]*");
        private static readonly Regex Escapes = new Regex(@"\x1b\[[0-9;]*[A-Za-z]( +\x1b\[[0-9;]*[A-Za-z])?");

        private readonly DeviceCommunicationConfiguration _cfg;
        private readonly ProxyConfiguration[] _proxies;
        private readonly object _sync = new object();
        private TerminalChannel _ch;
        private bool _inFtp;
        private bool _ftpPending;
        private readonly StringBuilder _ftpText = new StringBuilder();

        public NewDeviceCommunication(DeviceCommunicationConfiguration config)
            : this(config, null)
        {
        }

        public NewDeviceCommunication(DeviceCommunicationConfiguration config, DeviceCommunicationProxyConfiguration proxyConfig)
        {
            _cfg = config;
            _proxies = proxyConfig == null || proxyConfig.ProxyArr == null
                ? new ProxyConfiguration[0]
                : proxyConfig.ProxyArr.Where(p => p != null).OrderBy(p => p.Level).ToArray();
        }

        public bool GetConnectionState()
        {
            TerminalChannel ch = _ch;
            return ch != null && ch.IsOpen;
        }

        /// <summary>Logs in (through the hops, if any); Success, or Fail when the device can't be reached or refuses.</summary>
        public DeviceCommunicationEnum Login()
        {
            lock (_sync)
            {
                Close();
                try
                {
                    if (_cfg.IsSerial)
                    {
                        string portName = _cfg.Mode.Trim().Length > 3 ? _cfg.Mode.Trim() : _cfg.Port;
                        _ch = new SerialChannel(portName, _cfg.BaudRate, _cfg.Parity, _cfg.DataBits, _cfg.StopBits);
                        _ch.Write(_ch.NewLine);
                        Authenticate(_cfg.UserName, _cfg.Password);
                        return DeviceCommunicationEnum.Success;
                    }
                    // The first leg is opened from this PC; each later one from the shell of the hop before it.
                    var legs = _proxies.Select(p => new Leg(p.Mode, p.Ip, p.Port, p.UserName, p.Password, p.Type)).ToList();
                    legs.Add(new Leg(_cfg.Mode, _cfg.Ip, _cfg.Port, _cfg.UserName, _cfg.Password, "Device"));
                    Leg first = legs[0];
                    if (first.IsSsh)
                    {
                        _ch = new SshChannel(first.Ip, first.PortOr(22), first.User, first.Password, LoginStepTimeoutMs);
                    }
                    else
                    {
                        _ch = new TelnetChannel(first.Ip, first.PortOr(23), LoginStepTimeoutMs);
                    }
                    Authenticate(first.User, first.Password);
                    for (int i = 1; i < legs.Count; i++)
                    {
                        _ch.Write(HopCommand(legs[i - 1], legs[i]) + _ch.NewLine);
                        Authenticate(legs[i].User, legs[i].Password);
                    }
                    return DeviceCommunicationEnum.Success;
                }
                catch (Exception e)
                {
                    Lgr.Error("Login to " + _cfg.Ip + " failed: " + e.Message);
                    Close();
                    return DeviceCommunicationEnum.Fail;
                }
            }
        }

        public void Logout()
        {
            lock (_sync)
            {
                Close();
            }
        }

        /// <summary>Raises the session to privilege level 3 with the super password.</summary>
        public DeviceCommunicationEnum GetLevel3Privilege(string password)
        {
            lock (_sync)
            {
                try
                {
                    string reply = Exchange("super" + Channel.NewLine, DefaultTimeoutMs);
                    if (PasswordAtEnd.IsMatch(reply))
                    {
                        reply = Exchange((password ?? "") + _ch.NewLine, DefaultTimeoutMs);
                    }
                    if (Regex.IsMatch(reply, @"incorrect|fail|error|denied|not found|%", RegexOptions.IgnoreCase) || !PromptAtEnd.IsMatch(reply))
                    {
                        Lgr.Error("super failed: " + reply);
                        return DeviceCommunicationEnum.Enable3Failed;
                    }
                    return DeviceCommunicationEnum.Success;
                }
                catch (EvleliaDeviceConnException e)
                {
                    Lgr.Error("super failed: " + e.Message);
                    return DeviceCommunicationEnum.Enable3Failed;
                }
            }
        }

        /// <summary>Runs one command line; returns what the device printed, up to its prompt or question.</summary>
        public string ExecCmd(string cmd)
        {
            return ExecCmd(cmd, DefaultTimeoutMs / 1000);
        }

        public string ExecCmd(string cmd, int timeoutSeconds)
        {
            lock (_sync)
            {
                return Exchange(cmd + Channel.NewLine, timeoutSeconds * 1000);
            }
        }

        /// <summary>A command that may change the board the session is on (the prompt may change).</summary>
        public string ExecCmdSlot(string cmd)
        {
            return ExecCmd(cmd);
        }

        /// <summary>Sends one control character (e.g. Ctrl+C) without a line end; returns what follows, unfiltered.</summary>
        public string ExecCmdSpecialSign(string sign)
        {
            lock (_sync)
            {
                TerminalChannel ch = Channel;
                ch.Take();
                ch.Write(sign);
                bool timedOut;
                return ch.WaitFor(t => PromptAtEnd.IsMatch(t) || QuestionAtEnd.IsMatch(t), 10000, out timedOut);
            }
        }

        /// <summary>Whatever the device prints within the given number of seconds (e.g. debugging output).</summary>
        public string ReceiveTimeLimit(int seconds)
        {
            lock (_sync)
            {
                bool timedOut;
                return Clean(Channel.WaitFor(t => false, seconds * 1000, out timedOut));
            }
        }

        public string SSHGetReceiveMsgForSecond(int seconds)
        {
            return ReceiveTimeLimit(seconds);
        }

        /// <summary>Telnets from the device to another one and logs in there; later commands go to that one.</summary>
        public void TelnetToOtherDev(string ip, string userName, string password)
        {
            lock (_sync)
            {
                try
                {
                    Channel.Write("telnet " + ip + _ch.NewLine);
                    Authenticate(userName, password);
                }
                catch (EvleliaDeviceConnException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, e.Message);
                }
            }
        }

        /// <summary>Leaves the device reached by TelnetToOtherDev; returns the output up to this device's prompt.</summary>
        public string QuitTelnetToOtherDev()
        {
            return ExecCmd("quit");
        }

        // ---- FTP: the device's ftp client against FtpServerCommon on this PC ----------------------

        /// <summary>Starts the device's ftp client towards the configured PC address and logs in.</summary>
        public DeviceCommunicationEnum FTP_Login()
        {
            string target = _cfg.FtpIp + (string.IsNullOrEmpty(_cfg.FtpPort) || _cfg.FtpPort == "21" ? "" : " " + _cfg.FtpPort);
            return loginFtp(target) ? DeviceCommunicationEnum.Success : DeviceCommunicationEnum.Fail;
        }

        /// <summary>Starts the ftp client with "ftp target" (address and port) and logs in with FtpServerCommon's account.</summary>
        public bool loginFtp(string target)
        {
            lock (_sync)
            {
                TerminalChannel ch = Channel;
                ch.Take();
                ch.Write("ftp " + target + ch.NewLine);
                var all = new StringBuilder();
                bool userSent = false, passSent = false;
                while (true)
                {
                    bool timedOut;
                    string part = ch.WaitFor(t => FtpPromptAtEnd.IsMatch(t) || PasswordAtEnd.IsMatch(t) || FtpUserAtEnd.IsMatch(t) || DevicePromptAtEnd.IsMatch(t), DefaultTimeoutMs, out timedOut);
                    all.Append(part);
                    if (FtpPromptAtEnd.IsMatch(part))
                    {
                        break;
                    }
                    if (PasswordAtEnd.IsMatch(part) && !passSent)
                    {
                        ch.Write(FtpServerCommon.instance.Password + ch.NewLine);
                        passSent = true;
                    }
                    else if (FtpUserAtEnd.IsMatch(part) && !userSent)
                    {
                        ch.Write(FtpServerCommon.instance.UserName + ch.NewLine);
                        userSent = true;
                    }
                    else
                    {
                        Lgr.Error("ftp login failed: " + all);
                        return false;
                    }
                }
                _inFtp = true;
                if (!Regex.IsMatch(all.ToString(), @"(^|\n)\s*230"))
                {
                    Lgr.Error("ftp login refused: " + all);
                    LeaveFtp();
                    return false;
                }
                Exchange("binary" + ch.NewLine, DefaultTimeoutMs);
                return true;
            }
        }

        public bool logoutFtp()
        {
            return FTP_Logout() == DeviceCommunicationEnum.Success;
        }

        public DeviceCommunicationEnum FTP_Logout()
        {
            lock (_sync)
            {
                if (!_inFtp)
                {
                    return DeviceCommunicationEnum.Success;
                }
                try
                {
                    return LeaveFtp() ? DeviceCommunicationEnum.Success : DeviceCommunicationEnum.Fail;
                }
                catch (Exception e)
                {
                    Lgr.Error("ftp logout failed: " + e.Message);
                    return DeviceCommunicationEnum.Fail;
                }
            }
        }

        /// <summary>The device fetches srcFileName from the PC's FTP server and stores it as destFileName.</summary>
        public DeviceCommunicationEnum FTP_Get(string srcFileName, string destFileName)
        {
            return FtpTransfer("get " + srcFileName + " " + destFileName);
        }

        /// <summary>The device sends its file srcFileName to the PC's FTP server as destFileName.</summary>
        public DeviceCommunicationEnum FTP_Put(string srcFileName, string destFileName)
        {
            return FtpTransfer("put " + srcFileName + " " + destFileName);
        }

        /// <summary>Answers the device's overwrite question ("y"/"n") and goes on like FTP_Get.</summary>
        public DeviceCommunicationEnum FTP_IsCover(string answer)
        {
            lock (_sync)
            {
                Channel.Write(answer + _ch.NewLine);
                return FtpPoll(FtpWaitMs);
            }
        }

        /// <summary>Doing while the last transfer runs, then its result once; Unknown when none is pending.</summary>
        public DeviceCommunicationEnum FTP_GetFileState()
        {
            lock (_sync)
            {
                if (!_ftpPending)
                {
                    return DeviceCommunicationEnum.Unknown;
                }
                return FtpPoll(1000);
            }
        }

        private DeviceCommunicationEnum FtpTransfer(string command)
        {
            lock (_sync)
            {
                if (!_inFtp)
                {
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, "FTP not logged in");
                }
                TerminalChannel ch = Channel;
                ch.Take();
                _ftpText.Clear();
                _ftpPending = true;
                ch.Write(command + ch.NewLine);
                return FtpPoll(FtpWaitMs);
            }
        }

        private DeviceCommunicationEnum FtpPoll(int waitMs)
        {
            bool timedOut;
            string prefix = _ftpText.ToString();
            string part = Channel.WaitFor(t => FtpPromptAtEnd.IsMatch(prefix + t) || ConfirmAtEnd.IsMatch(prefix + t), waitMs, out timedOut);
            _ftpText.Append(part);
            string text = _ftpText.ToString();
            if (FtpPromptAtEnd.IsMatch(text))
            {
                _ftpPending = false;
                bool ok = Regex.IsMatch(text, @"(^|\n)\s*226|byte\(?s\)? (sent|received)") && !Regex.IsMatch(text, @"Error|fail|(^|\n)\s*5\d\d ", RegexOptions.IgnoreCase);
                if (!ok) Lgr.Error("ftp transfer failed: " + text);
                return ok ? DeviceCommunicationEnum.Success : DeviceCommunicationEnum.Fail;
            }
            if (ConfirmAtEnd.IsMatch(text))
            {
                _ftpText.Clear();
                return DeviceCommunicationEnum.FTP_Cover;
            }
            if (!timedOut)
            {
                // the session ended
                _ftpPending = false;
                return DeviceCommunicationEnum.Fail;
            }
            return DeviceCommunicationEnum.Doing;
        }

        private bool LeaveFtp()
        {
            _inFtp = false;
            _ftpPending = false;
            string reply = Exchange("bye" + Channel.NewLine, DefaultTimeoutMs);
            return DevicePromptAtEnd.IsMatch(reply);
        }

        // ---- session helpers --------------------------------------------------------------------

        private TerminalChannel Channel
        {
            get
            {
                if (!GetConnectionState())
                {
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
                }
                return _ch;
            }
        }

        /// <summary>Sends text and collects the answer up to a prompt or question, paging through "More".</summary>
        private string Exchange(string send, int timeoutMs)
        {
            TerminalChannel ch = Channel;
            ch.Take();
            ch.Write(send);
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            string all = "";
            while (true)
            {
                bool timedOut;
                string prefix = all;
                int left = Math.Max(0, (int)(end - DateTime.UtcNow).TotalMilliseconds);
                string part = ch.WaitFor(t => MoreAtEnd.IsMatch(prefix + t) || PromptAtEnd.IsMatch(prefix + t) || QuestionAtEnd.IsMatch(prefix + t), left, out timedOut);
                all = prefix + part;
                if (MoreAtEnd.IsMatch(all))
                {
                    all = MoreAtEnd.Replace(all, "");
                    ch.Write(" ");
                    continue;
                }
                if (timedOut)
                {
                    Lgr.Error("No prompt after " + send.Trim() + ": " + all);
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_TIMEOUT, Clean(all));
                }
                return Clean(all);
            }
        }

        /// <summary>Answers user name, password and host-key questions until a prompt shows; throws when refused.</summary>
        private void Authenticate(string user, string password)
        {
            bool userSent = false, passSent = false;
            while (true)
            {
                bool timedOut;
                string text = _ch.WaitFor(t => PromptAtEnd.IsMatch(t) || QuestionAtEnd.IsMatch(t), LoginStepTimeoutMs, out timedOut);
                if (PromptAtEnd.IsMatch(text) && !PasswordAtEnd.IsMatch(text))
                {
                    return;
                }
                if (YesNoAtEnd.IsMatch(text))
                {
                    _ch.Write("yes" + _ch.NewLine);
                }
                else if (ConfirmAtEnd.IsMatch(text))
                {
                    _ch.Write("y" + _ch.NewLine);
                }
                else if (PasswordAtEnd.IsMatch(text) && !passSent)
                {
                    _ch.Write((password ?? "") + _ch.NewLine);
                    passSent = true;
                }
                else if (UserAtEnd.IsMatch(text) && !userSent)
                {
                    _ch.Write((user ?? "") + _ch.NewLine);
                    userSent = true;
                }
                else
                {
                    throw new InvalidOperationException(timedOut ? "no prompt" : "authentication refused: " + Clean(text).Trim());
                }
            }
        }

        /// <summary>The command that opens the next leg from the shell of the one before.</summary>
        private static string HopCommand(Leg from, Leg to)
        {
            bool linux = string.Equals(from.Type, "Linux", StringComparison.OrdinalIgnoreCase);
            if (to.IsSsh)
            {
                int port = to.PortOr(22);
                return linux ? "ssh -p " + port + " " + to.User + "@" + to.Ip : "ssh2 " + to.Ip + (port == 22 ? "" : " " + port);
            }
            int tport = to.PortOr(23);
            return "telnet " + to.Ip + (tport == 23 ? "" : " " + tport);
        }

        /// <summary>Drops terminal escapes and paging prompts from device output.</summary>
        private static string Clean(string text)
        {
            return Escapes.Replace(MoreAnywhere.Replace(text, ""), "");
        }

        private void Close()
        {
            _inFtp = false;
            _ftpPending = false;
            if (_ch != null)
            {
                try { _ch.Dispose(); } catch (Exception) { }
                _ch = null;
            }
        }

        private class Leg
        {
            public readonly string Mode, Ip, Port, User, Password, Type;

            public Leg(string mode, string ip, string port, string user, string password, string type)
            {
                Mode = mode; Ip = ip; Port = port; User = user; Password = password; Type = type;
            }

            public bool IsSsh { get { return string.Equals((Mode ?? "").Trim(), "ssh", StringComparison.OrdinalIgnoreCase); } }

            public int PortOr(int fallback)
            {
                int p;
                return int.TryParse(Port, out p) && p > 0 ? p : fallback;
            }
        }
    }
}
