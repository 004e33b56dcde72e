/*
 * Wraps one SSH component to log in, run single commands, open an interactive shell and pump its
 * output back through the component's Marshal calls. The ssh field is shared by every member and
 * must be set through Initialize before anything else, since it is not serialized. The usual order
 * is Connect, then StartSession, then Read run in the background with the returned stream, and
 * Close at the end.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Dart.Ssh;
using log4net;

[System.Serializable]
public class SshSftpModel
{
    private static readonly ILog Lgr = LogManager.GetLogger(typeof(SshSftpModel));
    [NonSerialized]
    public Dart.Ssh.Ssh ssh;
    public Dart.Ssh.SshLoginData LoginData = new SshLoginData();
    public Dart.Ssh.HttpProxyData ProxyLoginData = new HttpProxyData();
    public ProxyType ProxyType;

    public void Initialize(Dart.Ssh.Ssh sshComponent)
    {
        ssh = sshComponent;
    }

    public void Connect(object obj)
    {
        // The lock serializes concurrent Connect calls, so only one caller moves the state from
        // Closed to Opened to Authenticated. Failures are logged, not thrown, so callers must
        // check IsConnected afterwards.
        lock (this)
        {
            if (ssh.State == ConnectionState.Authenticated)
            {
                return;
            }
            try
            {
                ssh.Connection.RemoteEndPoint.HostNameOrAddress = LoginData.HostNameOrAddress;
                ssh.Connection.RemoteEndPoint.Port = LoginData.Port;
                if (ssh.State == ConnectionState.Closed)
                {
                    ssh.Connect();
                }
                if (ssh.State == ConnectionState.Opened)
                {
                    ssh.Authenticate(LoginData.Username, LoginData.Password);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

    }

    public Data Execute(string command)
    {
        return ssh.Execute(command);
    }

    public SessionStream StartSession
    {
        get
        {
            try
            {
                // Asks for a vt320 terminal of 80 columns by 25 rows at 640 by 480 pixels, and
                // returns null instead of throwing if the shell cannot start.
                return ssh.StartShell("vt320", 80, 25, 640, 480, null);
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Raises the privilege of a started shell as TelnetModel.Login does: "super" once the device
    /// prompt shows, the super password at the password prompt, and back when the prompt shows
    /// again. Everything the device sent meanwhile is appended to transcript.
    /// </summary>
    public void Super(SessionStream session, string superPassword, StringBuilder transcript)
    {
        bool superSent = false;
        var pending = new StringBuilder();
        byte[] buffer = new byte[4096];
        Data data;
        while ((data = session.Read(buffer)).Count != 0)
        {
            string text = data.ToString();
            transcript.Append(text);
            pending.Append(text);
            if (superSent && Regex.IsMatch(pending.ToString(), @"password\s*:\s*$", RegexOptions.IgnoreCase))
            {
                session.Write(superPassword + "\r");
                pending.Clear();
            }
            else if (Regex.IsMatch(pending.ToString(), @"(<[^<>\r\n]+>|\[[^\[\]\r\n]+\])\s*$"))
            {
                if (superSent) return;
                session.Write("super\r");
                superSent = true;
                pending.Clear();
            }
        }
    }

    public bool IsConnected
    {
        get
        {
            try {
                return ssh.State == ConnectionState.Authenticated;
            }
            catch
            {
                return false;
            }
        }
    }
   

    public void Read(object state)
    {
        try
        {
            SessionStream session = (SessionStream)state;
            if (session == null) return;
            // One 40960-byte buffer is reused for every read, and the loop stops when Read returns
            // zero bytes.
            byte[] _Buffer = new byte[40960];
            Data data = session.Read(_Buffer);
            while (data.Count != 0)
            {
                
                ssh.Marshal(data, session, "", null);
                data = session.Read(_Buffer);
                Thread.Sleep(20);
            }
        }
        catch (Exception ex)
        {
            ssh.Marshal(ex);
            Lgr.Error(ex.Message);
        }
        try
        {
            // Runs whether the loop ended normally or failed, so the final empty marshal always
            // follows the data.
            this.ssh.Marshal("", state);
        }
        catch (Exception ex) {
            Lgr.Error(ex.Message);
        }
       
    }

    public Connection Connection
    {
        get
        {
            return ssh.Connection;
        }
    }

    public void Close()
    {
        if (ssh.State != ConnectionState.Closed)
        {
            ssh.Close();
        }
    }
    
    public Dart.Ssh.ConnectionState State
    {
        get
        {
            return ssh.State;
        }
    }

    public string CleanData(string s)
    {
        // The three steps turn any mix of line breaks into CRLF, for example "a\n\rb" becomes
        // "a\r\nb", then "a\nb", then "a\r\nb". Only the two reset codes are stripped.
        s = s.Replace("\n\r", "\r\n");
        s = s.Replace("\r\n", "\n");
        s = s.Replace("\n", "\r\n");
        s = s.Replace("\t", "     ");
        s = s.Replace("\x1b[0m", "");
        s = s.Replace("\x1b[m", "");
        return s;
    }
}
