/*
 * Enforces a single running instance and sets up logging. The static constructor runs before any
 * App instance exists. If another instance is already running, it hands off to that instance and
 * kills the current process; otherwise it initializes the MVVM Light dispatcher helper. Any
 * exception in the static constructor is swallowed.
 */
using System;
using System.Windows;
using Evlelia.Common.Utils;
using System.Diagnostics;
using log4net.Appender;
using log4net.Layout;
using log4net.Config;
using System.IO;

namespace Evlelia.CommonTools.ConfigTranslationTool
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		static App()
		{
			try
			{
				var instace = RunHelper.RunningInstance();

				if (instace != null)
				{
					RunHelper.HandleRunningInstance(instace);

					var current = Process.GetCurrentProcess();

					current.Kill();
				}

				GalaSoft.MvvmLight.Threading.DispatcherHelper.Initialize();
			}
			catch { }
		}

		public App()
		{
			var appender = new log4net.Appender.RollingFileAppender()
			{
				File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"_CommonTools/_ConfigTranslationToolLog/ConfigTranslationTool.log"),
				MaxFileSize = 10 * 1024 * 1024,
				MaxSizeRollBackups = 100,
				Layout = new PatternLayout("%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline"),
			};

			// The appender's property settings take effect only after ActivateOptions, so this
			// call must come before Configure.
			appender.ActivateOptions();

			BasicConfigurator.Configure(appender);
		}
	}
}
