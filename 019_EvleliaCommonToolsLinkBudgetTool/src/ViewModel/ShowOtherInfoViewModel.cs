/*
 * Holds the title and owning window for a plain information view; InitParam sets both, and Title
 * raises a change notification through the MVVM Light Set helper whenever its value changes.
 */
using System.Windows;
using GalaSoft.MvvmLight;

namespace Evlelia.CommonTools.LinkBudgetTool.ViewModel
{
	public class ShowOtherInfoViewModel : ViewModelBase
	{
		private string _title = string.Empty;

		private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(ShowOtherInfoViewModel));

		public Window Win { get; private set; }

		public string Title
		{
			get { return _title; }
			set { Set("Title", ref _title, value); }
		}

		public void InitParam(Window window, string title)
		{
			this.Title = title;
			this.Win = window;
		}
	}
}
