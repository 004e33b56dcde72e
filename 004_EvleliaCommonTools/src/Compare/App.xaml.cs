/*
 * Enforces a single running copy and then sets up logging. The static constructor runs once,
 * before the App instance and its StartupUri window exist, so a duplicate launch hands off to the
 * earlier process and ends before any window or logging is created. The instance constructor then
 * builds a size-rolling file appender and a UDP appender and gives them to log4net.
 */
using System;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Evlelia.Common.Utils;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Evlelia.CommonTools.Compare
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static App()
        {
            System.Diagnostics.Process proc;
            // Any exception from the instance check is swallowed, so startup carries on as if this
            // were the first copy.
            try
            {
                proc = RunHelper.RunningInstance();
                if (proc != null)//此处取得已经运行的实例
                {
                    RunHelper.HandleRunningInstance(proc); //调用api函数，切换到已运行的实例

                    //安全退出，如果当前进程是重复启动的进程，则退出
                    System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                    // Kill ends the process at once, so the return below is never reached.
                    currentProcess.Kill();
                    return;
                }
            }
            catch
            {
            }
        }

        public App()
        {
            // Each file rolls at 10 * 1024 * 1024 = 10,485,760 bytes, with up to 100 backups kept.
            RollingFileAppender roller = new RollingFileAppender
            {
                File = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"_CommonTools/_FileCompare/fileCompare.log"),
                MaxFileSize = 10 * 1024 * 1024,
                MaxSizeRollBackups = 100,
                Layout = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline")
            };

            // ActivateOptions has to come after the properties are set, because it is the step
            // that applies them.
            roller.ActivateOptions();

            UdpAppender udpAppender = new UdpAppender()
            {
                RemoteAddress = IPAddress.Parse("127.0.0.1"),
                RemotePort = 7071,
                Name = "UdpAppender",
                Layout = new XmlLayoutSchemaLog4j(),
                Encoding = Encoding.UTF8
            };
            udpAppender.ActivateOptions();

            BasicConfigurator.Configure(roller, udpAppender);

            BasicConfigurator.Configure(roller);
        }
    }
}
