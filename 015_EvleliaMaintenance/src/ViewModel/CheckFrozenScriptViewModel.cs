/*
 * Backs a window listing script details, each pairing a target device type with script content.
 * After construction, InitParams must attach the window, collection and title; until then Win is
 * null and both commands do nothing. Title and SciptDetails notify through Set, so bound views
 * refresh when InitParams replaces them.
 */
using System.Windows;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using log4net;
using GalaSoft.MvvmLight.Command;
using Microsoft.Windows.Shell;

namespace Evlelia.Maintenance.ViewModel
{
	public class CheckFrozenScriptViewModel : ViewModelBase
	{
		public CheckFrozenScriptViewModel() { }
		private static readonly ILog Lgr = LogManager.GetLogger(typeof(CheckFrozenScriptViewModel));
		/// <summary>
		/// The collection reference is stored as passed, so later edits by the caller appear in the
		/// bound list.
		/// </summary>
		public void InitParams(Window win, ObservableCollection<ScriptDetail> scriptDetails, string title = "")
		{
			Win = win;
			SciptDetails = scriptDetails;
			Title = title;
		}

		public Window Win { get; private set; }
		private string _title = string.Empty;
		public string Title
		{
			get { return _title; }
			internal set { Set("Title", ref _title, value); }
		}

		private ObservableCollection<ScriptDetail> _scriptDetails = new ObservableCollection<ScriptDetail>();
		public ObservableCollection<ScriptDetail> SciptDetails
		{
			get { return _scriptDetails; }
			internal set { Set("SciptDetails", ref _scriptDetails, value); }
		}
		private RelayCommand _minimizeCommand;
		public RelayCommand MinimizeCommand
		{
			get
			{
				// Built on first read and then cached, so every binding shares one command
				// instance.
				return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
				{
					if (Win != null)
					{
						SystemCommands.MinimizeWindow(Win);
					}
				}));
			}
		}

		private RelayCommand _closeCommand;
		public RelayCommand CloseCommand
		{
			get
			{
				return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
				{
					if (Win != null)
					{
						// Setting DialogResult on a window opened with ShowDialog closes it and
						// returns false to the caller.
						Win.DialogResult = false;
					}
				}));
			}
		}
	}


	public class ScriptDetail : ObservableObject
	{
		public ScriptDetail() { }
		private string _targetDeviceType = string.Empty;
		public string TargetDeviceType
		{
			get { return _targetDeviceType; }
			internal set { Set("TargetDeviceType", ref _targetDeviceType, value); }
		}

		private string _scriptContent = string.Empty;
		public string ScriptContent
		{
			get { return _scriptContent; }
			internal set { Set("ScriptContent", ref _scriptContent, value); }
		}
	}
}
