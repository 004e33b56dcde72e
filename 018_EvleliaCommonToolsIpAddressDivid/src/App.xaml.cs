/*
 * Stops startup when another copy of the program is already running, then sets up logging in two
 * places: a rolling file beside the executable, and log4j-style XML sent over UDP to port 7071 on
 * the local machine.
 */
#region using directives

using log4net.Appender;
using log4net.Layout;
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace Evlelia.CommonTools.IpAddressDivided
{
    public partial class App : Application
    {
        static App()
        { 
            try
            {
                System.Diagnostics.Process instance = Common.Utils.RunHelper.RunningInstance();
                // A non-null result means another copy is running, so this copy hands off to that
                // process and then kills itself. Any exception is swallowed, so startup goes on.
                if (instance != null)
                {
                    Common.Utils.RunHelper.HandleRunningInstance(instance);
                    System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                    currentProcess.Kill();
                }
            }
            catch
            {
            }
        }

        public App()
        {
            RollingFileAppender fileAppender = new RollingFileAppender();
            fileAppender.File = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"_CommonTools/_IpAddressDividedLog/ipAddressDivided.log");
            // 10485760 bytes is 10 × 1024 × 1024, so each log file rolls over at 10 MB, and at
            // most 100 old files are kept.
            fileAppender.MaxFileSize = 10485760;
            fileAppender.MaxSizeRollBackups = 100;
            fileAppender.Layout = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline");
            fileAppender.ActivateOptions();

            UdpAppender socketAppender = new UdpAppender();
            socketAppender.RemoteAddress = IPAddress.Parse("127.0.0.1");
            socketAppender.RemotePort = 7071;
            socketAppender.Name = "UdpAppender";
            socketAppender.Layout = new XmlLayoutSchemaLog4j();
            socketAppender.Encoding = System.Text.UTF8Encoding.UTF8;
            socketAppender.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(fileAppender, socketAppender);
            log4net.Config.BasicConfigurator.Configure(fileAppender);
        }
    }
}
