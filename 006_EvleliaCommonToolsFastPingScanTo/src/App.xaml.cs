/*
 * Enforces a single running instance and sets up rolling file logging for the WPF application. The
 * static constructor runs before any App instance is built, so a duplicate launch passes the
 * running process to RunHelper.HandleRunningInstance and kills itself before logging is set up.
 * The instance constructor then gives log4net's basic configuration a size-capped rolling log file
 * under the application base directory.
 */
namespace Evlelia.CommonTools.FastPingScanTool
{
	using System;
    using System.Diagnostics;
    using System.Windows;
    using Evlelia.Common.Utils;
    using System;
    using System.Windows;
	using Microsoft.Win32;
    using log4net.Layout;
    using log4net.Config;
    using log4net.Appender;
    using System.IO;
    using System.Windows.Threading;
    
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : System.Windows.Application
    {
        static App()
        {
            // Any exception is swallowed, so a failing instance check never blocks startup.
            try
            {
                Process runProc = RunHelper.RunningInstance();
                if (runProc != null)
                {
                    RunHelper.HandleRunningInstance(runProc);//如果程序已经在运行中，就显示原来的已经运行的程序界面。
                    Process procCurrent = System.Diagnostics.Process.GetCurrentProcess();
                    // Killing the current process ends the duplicate launch before the instance
                    // constructor runs.
                    procCurrent.Kill(); 
                } 
            }
            catch
            {
            }
        }


        public App()
        {
            RollingFileAppender prolling =new RollingFileAppender();
            prolling.File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"_CommonTools/_FastPingScanTool/FastPingScanTool.log");
            // 10 × 1024 × 1024 = 10,485,760 bytes per file; with 100 backups, about 1 GB of logs
            // at most.
            prolling.MaxFileSize = 1024 * 1024 * 10;                          //设置最大文件大小，如果文件超过这个大小，则产生新文件
            prolling.MaxSizeRollBackups = 100;                                 // 设置在同一个目录下，最多存在的文件个数
            
            PatternLayout pattern = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline");
            prolling.Layout = pattern;
            //创建rollingFileAppender对象，RollingFileAppender对象设置log4net的写日志的方式，以及路径，还有创建文件的保存方式  
            RollingFileAppender rolling = prolling;
            // The appender's properties only take effect once ActivateOptions is called, so it
            // must come after they are set.
            rolling.ActivateOptions();                                       // RollingFileAppender 对象进行激活  
            BasicConfigurator.Configure(
                  rolling);
         
        }
    }
}
