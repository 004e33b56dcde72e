/*
 * Enforces a single running copy and configures logging. The static constructor runs before any
 * App instance exists, so a duplicate copy ends itself before logging starts. The instance
 * constructor then sends log events to a rolling file and to a loopback UDP listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Evlelia.Common.Utils;
using log4net.Appender;
using log4net.Layout;

namespace Evlelia.CommonTools.LinkBudgetTool
{
    public partial class App
    {
        static App()
        {
            try
            {
                var process = RunHelper.RunningInstance();
                // A non-null process means another copy is running. It is handed to
                // HandleRunningInstance, and then this process kills itself.
                if (process != null)
                {
                    RunHelper.HandleRunningInstance(process);
                    var currentProcess = Process.GetCurrentProcess();
                    currentProcess.Kill();
                }
            }
            catch
            {
            }
        }

        public App()
        {
            // With 100 backups of 10 MB each, the log files can grow to about 1 GB plus the
            // current file.
            var appender = new RollingFileAppender()
                      {
                          File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "_CommonTools/_LinkBudgetToolLog/linkBudgetTool.log"),
                          MaxFileSize = 10485760, // 10 MB
                          MaxSizeRollBackups = 100,
                          Layout = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline")
                      };
            // log4net applies properties set in code only after ActivateOptions is called.
            appender.ActivateOptions();

            var debugAppender = new UdpAppender
            {
                RemoteAddress = IPAddress.Parse("127.0.0.1"),
                RemotePort = 7071,
                Name = "UdpAppender",
                Layout = new XmlLayoutSchemaLog4j(),
                Encoding = Encoding.UTF8
            };
            debugAppender.ActivateOptions();

            log4net.Config.BasicConfigurator.Configure(appender, debugAppender);
            log4net.Config.BasicConfigurator.Configure(appender);
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                log4net.LogManager.GetLogger(typeof(App)).Error("Unhandled exception on the dispatcher thread.", e.Exception);
                // Marking the exception handled keeps WPF from shutting the application down.
                e.Handled = true;
            }
            catch (Exception)
            {
            }
        }
    }
}
