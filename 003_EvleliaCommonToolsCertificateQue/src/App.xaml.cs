/*
 * Allows one running copy and sets up logging to a rolling file beside the program; the window is
 * started by StartupUri, its view model comes from the ViewModelLocator resource.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using Evlelia.Common.Utils;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Evlelia.CommonTools.CertificateQuery
{
    public partial class App : Application
    {
        static App()
        {
            try
            {
                Process currInstance = RunHelper.RunningInstance();
                if (currInstance != null)
                {
                    RunHelper.HandleRunningInstance(currInstance);
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch { }
        }

        public App()
        {
            RollingFileAppender roller = new RollingFileAppender();
            roller.File = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "_CommonTools/_CertificateQueryLog/certificateQuery.log");
            roller.MaxFileSize = 10 * 1024 * 1024;
            roller.MaxSizeRollBackups = 100;
            roller.Layout = new PatternLayout(@"%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline");
            roller.ActivateOptions();
            BasicConfigurator.Configure(roller);
        }
    }
}
