/*
 * Start of the shell: one running copy, logging to a rolling file beside the program, the services
 * of Evlelia.Common registered before the ViewModelLocator resource is built; then the splash while
 * the main window loads the modules, and the start-up promotion page (it shows itself once loaded).
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.Utils;
using Evlelia.View;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Evlelia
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
            roller.File = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "_EvleliaLog/evlelia.log");
            roller.MaxFileSize = 10 * 1024 * 1024;
            roller.MaxSizeRollBackups = 100;
            roller.Layout = new PatternLayout(@"%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline");
            roller.ActivateOptions();
            BasicConfigurator.Configure(roller);
            CommonServices.Register();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var splash = new SplashView();
            splash.Show();
            // A window makes itself MainWindow as it is created while none is set: the main window's views
            // (home view, title-bar buttons) hook Application.Current.MainWindow while they are built.
            MainWindow = null;
            var main = new MainWindow();
            MainWindow = main;
            main.Show();
            splash.Close();
            new PromotionWindowOnStart();
        }
    }
}
