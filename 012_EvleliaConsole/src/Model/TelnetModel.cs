/*
 * Wraps one Telnet component for a console session, the Telnet counterpart of SshSftpModel:
 * Connect opens the connection, Login answers the device's user name, password and (when asked
 * for) super password prompts, Read pumps everything the device sends to DataReceived until the
 * connection closes, Send writes what the user or a script types, Close ends the session.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Dart.Ssh;
using log4net;

namespace Evlelia.Console.Model
{
    public class TelnetModel
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(TelnetModel));

        private static readonly Regex UserNamePrompt = new Regex(@"(user\s*name|login)\s*:\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex PasswordPrompt = new Regex(@"password\s*:\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex DevicePrompt = new Regex(@"(<[^<>\r\n]+>|\[[^\[\]\r\n]+\])\s*$");
        private static readonly Regex Refused = new Regex(@"(fail|incorrect|denied|invalid)", RegexOptions.IgnoreCase);

        public Telnet Telnet { get; set; }

        /// <summary>Text the device sent, in arrival order (raised on the reading thread).</summary>
        public event Action<string> DataReceived;

        public bool IsConnected
        {
            get
            {
                try
                {
                    return Telnet != null && Telnet.State == ConnectionState.Connected;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>Opens the connection; failures are logged and leave IsConnected false.</summary>
        public void Connect(string host, int port)
        {
            try
            {
                if (Telnet == null)
                {
                    Telnet = new Telnet();
                }
                Telnet.Connect(host, port);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// Answers the login prompts within timeoutMs. With a super password, the privilege is
        /// raised with "super" once the device prompt shows. Everything the device sent meanwhile
        /// is appended to transcript.
        /// </summary>
        public ConsoleLoginStatus Login(string userName, string password, string superPassword, int timeoutMs, StringBuilder transcript)
        {
            ConsoleLoginStatus status = ConsoleLoginStatus.None;
            bool superAsked = false;
            var pending = new StringBuilder();
            byte[] buffer = new byte[4096];
            DateTime deadline = DateTime.Now.AddMilliseconds(timeoutMs);
            try
            {
                while (IsConnected && DateTime.Now < deadline)
                {
                    Telnet.ReceiveTimeout = Math.Max(1, (int)(deadline - DateTime.Now).TotalMilliseconds);
                    Data data = Telnet.Read(buffer);
                    if (data.Count == 0)
                    {
                        break;
                    }
                    string text = Telnet.Encoding.GetString(data.ToArray());
                    transcript.Append(text);
                    pending.Append(text);
                    string seen = pending.ToString();

                    if (status == ConsoleLoginStatus.PasswordSent && Refused.IsMatch(seen))
                    {
                        return ConsoleLoginStatus.LoginFailed;
                    }
                    if (UserNamePrompt.IsMatch(seen))
                    {
                        if (status != ConsoleLoginStatus.None)
                        {
                            // Asked again after the password: the device refused the login.
                            return ConsoleLoginStatus.LoginFailed;
                        }
                        Send(userName + "\r\n");
                        status = ConsoleLoginStatus.UserNameSent;
                        pending.Clear();
                    }
                    else if (PasswordPrompt.IsMatch(seen))
                    {
                        Send((superAsked ? superPassword : password) + "\r\n");
                        status = ConsoleLoginStatus.PasswordSent;
                        pending.Clear();
                    }
                    else if (DevicePrompt.IsMatch(seen))
                    {
                        if (!superAsked && !string.IsNullOrEmpty(superPassword))
                        {
                            superAsked = true;
                            Send("super\r\n");
                            pending.Clear();
                            continue;
                        }
                        return ConsoleLoginStatus.LoginSuccess;
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            finally
            {
                if (IsConnected)
                {
                    Telnet.ReceiveTimeout = 0;
                }
            }
            return ConsoleLoginStatus.LoginFailed;
        }

        /// <summary>Thread entry: raises DataReceived for everything read until the connection closes.</summary>
        public void Read(object state)
        {
            byte[] buffer = new byte[40960];
            try
            {
                Data data = Telnet.Read(buffer);
                while (data.Count != 0)
                {
                    if (DataReceived != null)
                    {
                        DataReceived(Telnet.Encoding.GetString(data.ToArray()));
                    }
                    data = Telnet.Read(buffer);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        public void Send(string text)
        {
            Telnet.Write(text);
        }

        public void Close()
        {
            if (Telnet != null && Telnet.State != ConnectionState.Closed)
            {
                Telnet.Close();
            }
        }
    }
}
