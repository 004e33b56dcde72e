/*
 * Shows a local promotion page in a Windows Forms browser control and closes itself when the
 * page's countdown reaches zero. The constructor rotates seven image files, loads index.html and
 * starts a half-second poll. The window is shown half a second after the page finishes loading,
 * and it is closed on the tick where the element with id "timers" reads 0.
 */
using log4net;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;

namespace Evlelia.View
{
	/// <summary>
	/// PromotionWindowOnStart.xaml 的交互逻辑
	/// </summary>
	public partial class PromotionWindowOnStart
	{
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		private static readonly ILog Lgr = LogManager.GetLogger(typeof(PromotionWindowOnStart));

		public PromotionWindowOnStart()
		{
			InitializeComponent();
			Closed += delegate { timer.Dispose(); };
			web.ScriptErrorsSuppressed = true;
			try
			{
				var path = AppDomain.CurrentDomain.BaseDirectory;
				// The images rotate by one: img1 is parked as img0, img2 to img6 each move down
				// one, and the parked file becomes img6, so the picture in img2 this run is img1
				// next run. img0.jpg must not already exist, since File.Move will not overwrite
				// it. Any failure jumps to the catch, and then the page is never loaded and the
				// timer never started.
				File.Move(path + "Resources\\Html\\images\\img1.jpg", path + "Resources\\Html\\images\\img0.jpg");
				File.Move(path + "Resources\\Html\\images\\img2.jpg", path + "Resources\\Html\\images\\img1.jpg");
				File.Move(path + "Resources\\Html\\images\\img3.jpg", path + "Resources\\Html\\images\\img2.jpg");
				File.Move(path + "Resources\\Html\\images\\img4.jpg", path + "Resources\\Html\\images\\img3.jpg");
				File.Move(path + "Resources\\Html\\images\\img5.jpg", path + "Resources\\Html\\images\\img4.jpg");
				File.Move(path + "Resources\\Html\\images\\img6.jpg", path + "Resources\\Html\\images\\img5.jpg");
				File.Move(path + "Resources\\Html\\images\\img0.jpg", path + "Resources\\Html\\images\\img6.jpg");
				web.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(web_DocumentCompleted);
				web.ScriptErrorsSuppressed = true;
				ShowInTaskbar = false;
				WindowStartupLocation = WindowStartupLocation.CenterScreen;
				web.Navigate(path + "Resources\\Html\\index.html");
				System.Windows.Forms.Application.DoEvents();
				timer.Tick += new EventHandler(timer_Tick);
				timer.Interval = 500; //500 Milliseconds = 0.5 Seconds
				timer.Start();
			}
			catch (Exception exc)
			{
				Lgr.Error(exc.Message);
			}
		}

		private void web_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			System.Windows.Forms.Application.DoEvents();
			var thread = new Thread(delegate()
			{
				Thread.Sleep(500);
				// Show must run on the UI thread, so the sleeping thread hands it to the
				// dispatcher.
				Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					try
					{
						Show();
					}
					catch (Exception ex)
					{
						Lgr.Error(ex);
					}
				}));
			});

			thread.Start();
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Application.DoEvents();
			var doc = web.Document;
			// Before the page has loaded there is no document, so the tick waits for the next one.
			if (doc == null)
			{
				return;
			}
			foreach (HtmlElement ele in doc.All)
			{
				if (ele.Id == "timers" && ele.InnerText == "0")
				{
					timer.Dispose();
					Close();
				}
			}
		}
	}
}
