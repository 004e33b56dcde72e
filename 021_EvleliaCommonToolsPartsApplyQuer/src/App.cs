/*
 * Allows one running copy and sets up logging: the static constructor runs before any App object
 * exists and ends this process when RunHelper finds another instance, and the instance constructor
 * then sends log4net output to a rolling file.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using Evlelia.Common.Utils;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Evlelia.CommonTools.PartsApplyQuery
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        static App()
        {
            try
            {
                Process currInstance = RunHelper.RunningInstance();
                if (currInstance != null)
                {
                    RunHelper.HandleRunningInstance(currInstance);
                    Process currProcess = Process.GetCurrentProcess();
                    // Kill ends the process at once, so a duplicate never configures logging or
                    // opens a window.
                    currProcess.Kill();
                }
            }
            catch { }

        }

        public App()
        {
            string logFile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "_CommonTools/_PartsApplyQueryLog/partsApplyQuery.log");

            RollingFileAppender roller = new RollingFileAppender();
            roller.File = logFile;
            // Each file rolls at 10 MB, and 100 backups cap old logs near 1000 MB.
            roller.MaxFileSize = 10 * 1024 * 1024;
            roller.MaxSizeRollBackups = 100;
            roller.Layout = new PatternLayout(@"%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline");
            // Options must be set before ActivateOptions applies them and Configure attaches the
            // appender.
            roller.ActivateOptions();
            BasicConfigurator.Configure(roller);
        }

    }
}
