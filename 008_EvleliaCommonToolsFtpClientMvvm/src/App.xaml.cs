/*
 * Keeps the app to one running copy and sets up logging before the main window opens. The static
 * constructor runs first and ends this process if another copy is found; the instance constructor
 * then sends all log output to a rolling file and to a UDP listener on the local machine.
 */
using System;
using System.Windows;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Config;

using System.Net;

using System.Diagnostics;
namespace Evlelia.CommonTools.FtpClientMvvm
{
    using GalaSoft.MvvmLight.Threading;

    using log4net.Repository.Hierarchy;

    using System.Text;

    using Evlelia.Common.Utils;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static App()
        {
            // Any exception in the instance check or dispatcher setup is caught and ignored, so
            // the app still starts.
            try
            {
                // A non-null result is another running copy; RunHelper gets it first, then this
                // process kills itself and starts no further.
                Process hanselInstance = RunHelper.RunningInstance();
                if (hanselInstance != null)
                {
                    RunHelper.HandleRunningInstance(hanselInstance);
                    Process current = Process.GetCurrentProcess();
                    current.Kill();
                }
                DispatcherHelper.Initialize();
            }
            catch
            {
            }
        }

        public App()
        {
            RollingFileAppender fileAppender = new RollingFileAppender();
            
            fileAppender.File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "_CommonTools/_FtpClientLog/ftpClient.log");
            // Each file holds 10 MB (10,485,760 bytes) and up to 100 backups are kept, so the logs
            // stay near 1 GB in all.
            fileAppender.MaxFileSize = 10 * 1024 * 1024;
            fileAppender.MaxSizeRollBackups = 100;
            fileAppender.Layout = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline");
            fileAppender.ActivateOptions();


            UdpAppender udp = new UdpAppender();
            udp.RemoteAddress = IPAddress.Parse("127.0.0.1");
            udp.RemotePort = 7071;
            udp.Name = "UdpAppender";

            udp.Layout = new log4net.Layout.XmlLayoutSchemaLog4j();
            udp.Encoding =  Encoding.UTF8;
            // 设置参数，如果不设置无法传入
            udp.ActivateOptions();

            BasicConfigurator.Configure(fileAppender,udp);
        }
    }
}
