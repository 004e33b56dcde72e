/*
 * Sets up the tool process in two stages: the static constructor ends this process when RunHelper
 * finds another running instance. The instance constructor then sends log4net output to a
 * size-rolled file under the base directory and to a local UDP listener. OnStartup applies
 * Helper's resources after the base startup.
 */
using System;
using System.Net;
using System.Text;
using System.Windows;
using Evlelia.CommonTools.SwitchSingleBoardQuery.Util;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Evlelia.CommonTools.SwitchSingleBoardQuery
{
    public partial class App : Application
    {
        /// <summary>
        /// Runs once before any App object exists; when RunningInstance returns a process, that
        /// process goes to HandleRunningInstance and this one is killed, and any exception is
        /// swallowed so startup carries on.
        /// </summary>
        static App()
        {
            try
            {
                System.Diagnostics.Process instance = Common.Utils.RunHelper.RunningInstance();
                if (instance != null)
                {
                    Common.Utils.RunHelper.HandleRunningInstance(instance);
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
            catch
            {
            }
        }

        public App()
        {
            // Rolls over at 10 * 1024 * 1024 = 10485760 bytes and keeps up to 100 old files.
            var fileAppender = new RollingFileAppender
            {
                File = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"_CommonTools/_SwitchSingleBoardQueryLog/switchSingleBoardQuery.log"),
                MaxFileSize = 10 * 1024 * 1024,
                MaxSizeRollBackups = 100,
                Layout = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline")
            };
            // Each appender needs ActivateOptions after its properties are set and before
            // Configure attaches both appenders to the root logger.
            fileAppender.ActivateOptions();
            var udpAppender = new UdpAppender
            {
                RemoteAddress = IPAddress.Parse("127.0.0.1"),
                RemotePort = 7071,
                Name = "UdpAppender",
                Layout = new XmlLayoutSchemaLog4j(),
                Encoding = Encoding.UTF8
            };
            udpAppender.ActivateOptions();
            BasicConfigurator.Configure(fileAppender, udpAppender);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // 加载配置文件中的皮肤
            Helper.SetResources();
        }
    }
}
