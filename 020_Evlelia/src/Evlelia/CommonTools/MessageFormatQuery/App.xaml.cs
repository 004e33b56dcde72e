/*
 * Starts the message format query tool. The static constructor first asks RunHelper for another
 * process; if one is returned, it hands over to it and ends this process. Otherwise the instance
 * constructor sets up log4net to write to a rolling file and send log4j XML by UDP to port 7071 on
 * the local machine.
 */
using System;
using System.Windows;
using System.Net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;
using System.Text;
using Evlelia.Common.Utils;

namespace Evlelia.CommonTools.MessageFormatQuery
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static App()
        {
            // Any exception here is swallowed, so startup goes on if the check fails.
            try
            {
                Process process = RunHelper.RunningInstance();
                if (process != null)
                {
                    RunHelper.HandleRunningInstance(process);
                    Process current = Process.GetCurrentProcess();
                    // Killing this process here means no window or logging is ever set up for it.
                    current.Kill();
                }
            }
            catch
            {
            }
        }

        public App()
        {
            //创建默认文件输出器
            var fileAppender = new RollingFileAppender
            {
                File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"_CommonTools/_MessageFormatQueryLog/commonProtocolQuery.log"),
                MaxFileSize = 1024 * 1024 * 10, //上限为10M  
                MaxSizeRollBackups = 100,       //最多有100个备份文件  
                Layout = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline")
            };
            // log4net applies the properties above only once ActivateOptions runs, which opens the
            // file.
            fileAppender.ActivateOptions();

            var udpForwardAppender = new UdpAppender
            {
                RemoteAddress = IPAddress.Parse("127.0.0.1"),
                RemotePort = 7071,
                Name = "UdpAppender",
                Layout = new XmlLayoutSchemaLog4j(),
                Encoding = Encoding.UTF8
            };
            udpForwardAppender.ActivateOptions();

            // Both appenders are attached to the root logger, so every logger writes to the file
            // and the UDP port.
            BasicConfigurator.Configure(fileAppender, udpForwardAppender);

            BasicConfigurator.Configure(fileAppender);
        }
    }
}
