/*
 * Starts the application in two steps: the static constructor runs first and ends this process
 * when another copy is already running, and the instance constructor then sends log4net output to
 * a size-limited rolling file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using Evlelia.Common.Utils;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.View
{
    /// <summary>
    ///     App.xaml 的交互逻辑
    /// </summary>
    public partial class App
    {
        private static readonly ILog Lgr;

        static App()
        {
            Lgr = LogManager.GetLogger(typeof (App));

            //检测程序是否已运行,若正在运行就将该窗体激活显示
            try
            {
                Process instance = RunHelper.RunningInstance();
                // When another copy is found, it is brought forward and this process is killed at
                // once, before any window or log file is set up.
                if (instance != null)
                {
                    RunHelper.HandleRunningInstance(instance); //激活已运行窗体
                    Process proce = Process.GetCurrentProcess();

                    proce.Kill(); //杀死进程
                }
            }
            catch (Exception exc)
            {
                Lgr.Error(exc.Message);
            }
        }

        public App()
        {
            // The log rolls over at 10485760 bytes (10 MiB) and at most 100 older files are kept
            // beside it.
            RollingFileAppender fileAppender = new RollingFileAppender
            {
                File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    "_CommonTools/_PowerConsumptionCalculateTool/PowerConsumptionCalculateTool.log"),
                MaxFileSize = 10485760,
                MaxSizeRollBackups = 100,
                Layout = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline")
            };

            fileAppender.ActivateOptions();

            UdpAppender udpAppender = new UdpAppender
            {
                RemoteAddress = IPAddress.Parse("127.0.0.1"),
                RemotePort = 7071,
                Name = "UdpAppender",
                Layout = new XmlLayoutSchemaLog4j(),
                Encoding = Encoding.UTF8
            };
            udpAppender.ActivateOptions();

            // Attaching the file appender to the root logger makes every logger, including Lgr,
            // write to this file.
            BasicConfigurator.Configure(fileAppender);
        }
    }
}
