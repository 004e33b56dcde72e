/*
 * Keeps the FTP server to one running copy and sets up log4net before the main window opens. The
 * static constructor runs once, before the instance constructor. When another instance is found,
 * it is passed to RunHelper and this process kills itself. The instance constructor then builds a
 * rolling file appender and a local UDP appender and hands both to log4net.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows;
using Evlelia.Common.Utils;
using log4net;
using log4net.Config;
using log4net.Appender;
using log4net.Layout;
using System.Net;
using System.IO;
using System.Windows.Threading;
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.FtpServer
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        static App()
        {
            // Any exception from the instance check is swallowed, so startup carries on as if no
            // other copy were running.
            try
            {
                //如果已经运行了 就不要重复运行了
                Process exeProcess = RunHelper.RunningInstance();
                if (exeProcess != null)
                {
                    RunHelper.HandleRunningInstance(exeProcess);

                    Process currentProcess = Process.GetCurrentProcess();
                    currentProcess.Kill();
                }
            }
            catch
            {
            }
        }
        
        public App()
        {
            // The file rolls at 10 * 1024 * 1024 = 10,485,760 bytes and keeps up to 100 backups,
            // so old logs total about 1 GB at most.
            var rollingFileAppender = new RollingFileAppender()
                {
                    File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "_CommonTools/_FtpServer/ftpServer.log"),
                    MaxFileSize = 10 * 1024 * 1024,
                    MaxSizeRollBackups = 100,
                    Layout = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline")
                };
            rollingFileAppender.ActivateOptions();

            var udpAppender = new UdpAppender()
            {
                RemoteAddress = IPAddress.Parse("127.0.0.1"),
                RemotePort = 7071,
                Name = "UdpAppender",
                Layout = new log4net.Layout.XmlLayoutSchemaLog4j(),
                Encoding = Encoding.UTF8
            };
            udpAppender.ActivateOptions();

            log4net.Config.BasicConfigurator.Configure(rollingFileAppender, udpAppender);
            BasicConfigurator.Configure(rollingFileAppender);
        }
    }
}
